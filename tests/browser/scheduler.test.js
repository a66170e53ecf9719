const test = require('node:test');
const assert = require('node:assert');
const { launch, open, drag, cell, status } = require('./site');

let browser;
test.before(async () => { browser = await launch(); });
test.after(async () => { await browser.close(); });

const event = (page, text) => page.locator('.scheduler_event', { hasText: text });
const color = (locator) => locator.evaluate((d) => getComputedStyle(d).backgroundColor);

test('draws rows, time header, cells and events', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  const rows = page.locator('.scheduler_rowheader');
  assert.deepStrictEqual(await rows.allTextContents(), ['Row A', 'Row B', 'Row C', 'Row D']);
  assert.strictEqual(await rows.nth(2).getAttribute('title'), 'Row C');
  assert.strictEqual(await color(rows.nth(2)), 'rgb(255, 238, 170)');
  assert.deepStrictEqual(await page.locator('.scheduler_timeheadergroup').allTextContents(), ['5 January 2026', '6 January 2026']);
  assert.strictEqual(await page.locator('.scheduler_timeheadercol').count(), 48);
  const cells = page.locator('.scheduler_cell');
  assert.strictEqual(await color(cells.nth(0)), 'rgb(255, 244, 188)');
  assert.strictEqual(await color(cells.nth(48 + 9)), 'rgb(255, 255, 213)');
  assert.strictEqual(await color(cells.nth(48 + 3)), 'rgb(204, 255, 204)');
  const alpha = event(page, 'Alpha');
  assert.strictEqual(await alpha.locator('.scheduler_event_inner').innerHTML(), 'Alpha [Ann]');
  assert.strictEqual(await alpha.getAttribute('title'), 'tip Alpha');
  assert.strictEqual(await alpha.getAttribute('data-after'), '1');
  assert.strictEqual(await alpha.evaluate((d) => d.style.left + ' ' + d.style.top), '60px 1px');
  assert.strictEqual(await color(event(page, 'Beta')), 'rgb(170, 221, 255)');
  assert.strictEqual(await color(alpha.locator('.scheduler_event_bar')), 'rgb(0, 0, 255)');
  assert.strictEqual(await page.locator('body').getAttribute('data-rendered'), 'yes');
  assert.deepStrictEqual(page.errors, []);

  const business = await open(browser, 'test/Scheduler.aspx?business=0');
  assert.strictEqual(await business.locator('.scheduler_timeheadercol').count(), 18);
  assert.strictEqual(await business.locator('.scheduler_timeheadercol').first().textContent(), '9');
  assert.strictEqual(await event(business, 'Beta').evaluate((d) => d.style.left), '30px');
});

test('event click runs JavaScript or a CallBack', async () => {
  const js = await open(browser, 'test/Scheduler.aspx?click=JavaScript');
  await event(js, 'Alpha').click();
  assert.strictEqual(await status(js, 'js click'), 'js click 1 Ann');

  const page = await open(browser, 'test/Scheduler.aspx');
  await event(page, 'Alpha').click();
  assert.strictEqual(await status(page, 'click'), 'click 1 2026-01-05T02:00:00 2026-01-05T04:00:00 Alpha A Ann');
});

test('event move by drag', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  const from = await cell(page, 0, 2);
  await drag(page, from, await cell(page, 2, 6));
  assert.strictEqual(await status(page, 'move'),
    'move 1 2026-01-05T02:00:00 2026-01-05T04:00:00 A 2026-01-05T06:00:00 2026-01-05T08:00:00 C Ann');
  assert.strictEqual(await event(page, 'Alpha').evaluate((d) => d.style.left + ' ' + d.style.top), '180px 41px');

  const js = await open(browser, 'test/Scheduler.aspx?move=JavaScript');
  await drag(js, await cell(js, 0, 2), await cell(js, 1, 3));
  assert.strictEqual(await status(js, 'js move'), 'js move 1 2026-01-05T03:00:00 2026-01-05T05:00:00 B');
});

test('event resize by dragging its end', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  const box = await event(page, 'Beta').boundingBox();
  await drag(page, { x: box.x + box.width - 2, y: box.y + 5 }, await cell(page, 1, 13));
  assert.strictEqual(await status(page, 'resize'), 'resize 2 2026-01-05T10:00:00 2026-01-05T14:00:00');
  assert.strictEqual(await event(page, 'Beta').evaluate((d) => d.style.width), '119px');
});

test('time range selection adds the handler\'s event', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  await drag(page, await cell(page, 3, 5), await cell(page, 3, 7));
  assert.strictEqual(await status(page, 'select'), 'select 2026-01-05T05:00:00 2026-01-05T08:00:00 D');
  assert.strictEqual(await event(page, 'Gamma').evaluate((d) => d.style.left + ' ' + d.style.top), '150px 61px');
});

test('right click runs a CallBack or JavaScript', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  await event(page, 'Beta').click({ button: 'right' });
  assert.strictEqual(await status(page, 'right'), 'right 2 Bob');

  const js = await open(browser, 'test/Scheduler.aspx?right=JavaScript');
  await event(js, 'Beta').click({ button: 'right' });
  assert.strictEqual(await status(js, 'js right'), 'js right 2');
});

test('scrolling ends in a Scroll callback that colors the new cells', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  const late = page.locator('.scheduler_cell').nth(48 + 46);
  assert.strictEqual(await color(late), 'rgb(255, 244, 188)');
  await page.locator('.scheduler_main').evaluate((m) => { m.scrollLeft = m.scrollWidth; });
  assert.strictEqual(await status(page, 'scroll'), 'scroll 2026-01-06T00:00:00 2026-01-07T00:00:00');
  await page.waitForFunction((c) => getComputedStyle(c).backgroundColor === 'rgb(204, 255, 204)', await late.elementHandle());
});

test('commandCallBack and refreshCallBack redraw other days', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  await page.evaluate(() => dps.commandCallBack('next', { note: 'hi' }));
  assert.strictEqual(await status(page, 'command'), 'command next hi');
  assert.deepStrictEqual(await page.locator('.scheduler_timeheadergroup').allTextContents(), ['7 January 2026', '8 January 2026']);
  await page.evaluate(() => dps.refreshCallBack('2026-02-01T00:00:00'));
  assert.strictEqual(await status(page, 'refresh'), 'refresh 2026-02-01T00:00:00');
  assert.strictEqual(await page.locator('.scheduler_timeheadergroup').first().textContent(), '1 February 2026');
});

test('a handler that throws ends in CallBackErrorJavaScript', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?throw=1');
  await event(page, 'Alpha').click();
  assert.match(await status(page, 'error'), /Broken handler/);
});

test('callback changes to view state outlive the next callback and a postback', async () => {
  const page = await open(browser, 'test/Scheduler.aspx');
  await page.evaluate(() => dps.commandCallBack('next', { note: '1' }));
  await status(page, 'command next 1');
  await page.evaluate(() => dps.commandCallBack('next', { note: '2' }));
  await status(page, 'command next 2');
  assert.strictEqual(await page.locator('.scheduler_timeheadergroup').first().textContent(), '9 January 2026');
  await page.click('#Post');
  await page.waitForLoadState();
  assert.deepStrictEqual(await page.locator('.scheduler_timeheadergroup').allTextContents(), ['9 January 2026', '10 January 2026']);
});

test('ResourcesStatic loads the scripts from ResourcesPath', async () => {
  const page = await browser.newPage();
  const scripts = [];
  page.on('request', (r) => { if (r.url().endsWith('.js')) scripts.push(new URL(r.url()).pathname); });
  await page.goto(new URL('test/Scheduler.aspx?static=1', require('./site').SITE_URL).href);
  assert.deepStrictEqual(scripts, ['/test/scripts/Common.js', '/test/scripts/SchedulerDynamic.js']);
  assert.strictEqual(await page.locator('.scheduler_event').count(), 2);
});
