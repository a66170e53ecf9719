const test = require('node:test');
const assert = require('node:assert');
const { launch, open, drag, cell, status } = require('./site');

let browser;
test.before(async () => { browser = await launch(); });
test.after(async () => { await browser.close(); });

const event = (page, text) => page.locator('.scheduler_event', { hasText: text });
const postBack = (page, action) => Promise.all([page.waitForNavigation(), action()]);

test('event click posts back CLK with the event and its tags', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?click=PostBack');
  await postBack(page, () => event(page, 'Alpha').click());
  assert.strictEqual(await page.textContent('#status'), 'click 1 2026-01-05T02:00:00 2026-01-05T04:00:00 Alpha A Ann');
});

test('event move posts back MOV and the page shows the change', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?move=PostBack');
  const to = await cell(page, 3, 8);
  await postBack(page, async () => drag(page, await cell(page, 1, 10), to));
  assert.strictEqual(await page.textContent('#status'),
    'move 2 2026-01-05T10:00:00 2026-01-05T11:00:00 B 2026-01-05T08:00:00 2026-01-05T09:00:00 D Bob');
  assert.strictEqual(await event(page, 'Beta').evaluate((d) => d.style.left + ' ' + d.style.top), '240px 61px');
});

test('event resize posts back RES with the new end', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?resize=PostBack');
  const box = await event(page, 'Alpha').boundingBox();
  const to = await cell(page, 0, 6);
  await postBack(page, () => drag(page, { x: box.x + box.width - 2, y: box.y + 5 }, to));
  assert.strictEqual(await page.textContent('#status'), 'resize 1 2026-01-05T02:00:00 2026-01-05T07:00:00');
});

test('right click posts back RCK', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?right=PostBack');
  await postBack(page, () => event(page, 'Beta').click({ button: 'right' }));
  assert.strictEqual(await page.textContent('#status'), 'right 2 Bob');
});

test('time range selection posts back FRE, on the start date a callback set', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?select=PostBack');
  await page.evaluate(() => dps.commandCallBack('next'));
  await status(page, 'command');
  const to = await cell(page, 2, 6);
  await postBack(page, async () => drag(page, await cell(page, 2, 4), to));
  assert.strictEqual(await page.textContent('#status'), 'select 2026-01-07T04:00:00 2026-01-07T07:00:00 C');
  assert.strictEqual(await page.locator('.scheduler_timeheadergroup').first().textContent(), '7 January 2026');
  assert.strictEqual(await event(page, 'Gamma').count(), 1);
});

test('a postback keeps the scroll position and what a callback changed', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?click=PostBack');
  await drag(page, await cell(page, 1, 10), await cell(page, 2, 12));
  await status(page, 'move');
  await page.locator('.scheduler_main').evaluate((m) => { m.scrollLeft = 90; });
  await status(page, 'scroll');
  await postBack(page, () => event(page, 'Beta').click());
  assert.strictEqual(await page.textContent('#status'), 'click 2 2026-01-05T12:00:00 2026-01-05T13:00:00 Beta C Bob');
  assert.strictEqual(await page.locator('.scheduler_main').evaluate((m) => m.scrollLeft), 90);
  assert.strictEqual(await event(page, 'Beta').evaluate((d) => d.style.top), '41px');
});
